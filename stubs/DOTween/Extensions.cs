// Stand-in for DOTween: the settings and control extensions, and the shortcuts on Unity components
// (Transform, RectTransform, Graphic, SpriteRenderer, AudioSource, ScrollRect) that the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => With(t, () => t.ease = ease);
        public static T SetDelay<T>(this T t, float delay) where T : Tween => With(t, () => t.delay = delay);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => With(t, () => t.onComplete = action);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween =>
            With(t, () => (t.loops, t.loopType) = (loops == 0 ? 1 : loops, loopType));

        // Every host frame is one fixed step and the host has no time scale: all update types play alike.
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween => t;

        static T With<T>(T t, Action change)
        {
            change();
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete: goes to the end first (OnComplete runs). A null or dead tween is left alone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.Finish(false);
            else t.Stop();
        }

        // Reads the start values now instead of when the tween starts.
        public static void ForceInit(this Tween t) => t.Init();

        // Tweens play from their creation and nothing pauses them.
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(() => t.localScale, v => t.localScale = v, endValue, duration, Vector3.Lerp, t);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(() => t.localPosition, v => t.localPosition = v, endValue, duration, Vector3.Lerp, t);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            DOTween.Make(() => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, duration, DOTween.Lerp, t);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            DOTween.Make(() => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration, DOTween.Lerp, t);

        // The shortest way round on each axis, as RotateMode.Fast.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration,
                (a, b, p) => a + new Vector3(Turn(a.x, b.x), Turn(a.y, b.y), Turn(a.z, b.z)) * p, t);

        // Jumps numJumps times, jumpPower high, on the way to endValue; a Sequence, as in DOTween.
        public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            DOTween.Sequence().Append(DOTween.Make(() => t.localPosition, v => t.localPosition = v, endValue, duration,
                (a, b, p) => Vector3.Lerp(a, b, p) + Vector3.up * (jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * p))), t).SetEase(Ease.Linear));

        // Steps to a new offset about vibrato times a second, roughly opposite the last one (within randomness
        // degrees), shrinking to the end when fadeOut; ends back at the start.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int steps = Math.Max(1, (int)(vibrato * duration)), step = -1;
            double angle = UnityEngine.Random.Range(0f, 360f);
            Vector3 offset = Vector3.zero;
            return DOTween.Make(() => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, (a, b, p) =>
            {
                if (p >= 1) return a;
                if ((int)(p * steps) == step) return a + offset;
                step = (int)(p * steps);
                angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                offset = new Vector3((float)Math.Cos(angle * Math.PI / 180), (float)Math.Sin(angle * Math.PI / 180)) * (strength * (fadeOut ? 1 - p : 1));
                return a + offset;
            }, t).SetEase(Ease.Linear);
        }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.Make(() => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, Vector2.Lerp, t);

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            DOTween.Make(() => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), endValue, duration, DOTween.Lerp, g);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            DOTween.Make(() => g.color, c => g.color = c, endValue, duration, Color.Lerp, g);

        public static Tweener DOFade(this SpriteRenderer s, float endValue, float duration) =>
            DOTween.Make(() => s.color.a, a => s.color = new Color(s.color.r, s.color.g, s.color.b, a), endValue, duration, DOTween.Lerp, s);

        public static Tweener DOFade(this AudioSource s, float endValue, float duration) =>
            DOTween.Make(() => s.volume, v => s.volume = v, endValue, duration, DOTween.Lerp, s);

        // snapping rounds every value to a whole number, as DOTween does.
        public static Tweener DOVerticalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false) =>
            DOTween.Make(() => s.verticalNormalizedPosition, v => s.verticalNormalizedPosition = v, endValue, duration,
                (a, b, p) => snapping ? (float)Math.Round(DOTween.Lerp(a, b, p)) : DOTween.Lerp(a, b, p), s);

        static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;
    }
}
