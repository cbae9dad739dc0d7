// Stand-in for DOTween (DG.Tweening): the shortcut, control and settings extension methods.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float dur,
            bool snap = false, int kind = Tweener.Plain)
        {
            return DOTween.Add(new Tweener { target = target, get = get, set = set, end = end, duration = dur, snap = snap, kind = kind });
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float dur, bool snapping = false) =>
            Make(t, () => new Vector3(t.anchoredPosition.x, 0, 0),
                v => t.anchoredPosition = new Vector2(v.x, t.anchoredPosition.y), new Vector3(end, 0, 0), dur, snapping);

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float dur, bool snapping = false) =>
            Make(t, () => new Vector3(t.anchoredPosition.y, 0, 0),
                v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v.x), new Vector3(end, 0, 0), dur, snapping);

        public static Tweener DOFade(this CanvasGroup t, float end, float dur) =>
            Make(t, () => new Vector3(t.alpha, 0, 0), v => t.alpha = v.x, new Vector3(end, 0, 0), dur);

        public static Tweener DOLocalMoveX(this Transform t, float end, float dur, bool snapping = false) =>
            Make(t, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z),
                new Vector3(end, 0, 0), dur, snapping);

        public static Tweener DOLocalMoveY(this Transform t, float end, float dur, bool snapping = false) =>
            Make(t, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z),
                new Vector3(0, end, 0), dur, snapping);

        public static Tweener DOMove(this Transform t, Vector3 end, float dur, bool snapping = false) =>
            Make(t, () => t.position, v => t.position = v, end, dur, snapping);

        public static Tweener DOMoveX(this Transform t, float end, float dur, bool snapping = false) =>
            Make(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z),
                new Vector3(end, 0, 0), dur, snapping);

        public static Tweener DOMoveY(this Transform t, float end, float dur, bool snapping = false) =>
            Make(t, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z),
                new Vector3(0, end, 0), dur, snapping);

        public static Tweener DORotate(this Transform t, Vector3 end, float dur, RotateMode mode = RotateMode.Fast) =>
            Make(t, () => t.eulerAngles, v => t.eulerAngles = v, end, dur, false, Tweener.Rotation);

        public static Tweener DOScale(this Transform t, Vector3 end, float dur) =>
            Make(t, () => t.localScale, v => t.localScale = v, end, dur);

        public static Tweener DOScale(this Transform t, float end, float dur) =>
            Make(t, () => t.localScale, v => t.localScale = v, new Vector3(end, end, end), dur);

        /// <summary>
        /// In this stub, randomness is ignored and every axis gets the same sine offset each frame,
        /// whereas DOTween shakes each axis by a random amount.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float dur, float strength = 1, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            Tweener tw = Make(t, () => t.localScale, v => t.localScale = v, Vector3.zero, dur, false, Tweener.Shake);
            tw.strength = strength;
            tw.vibrato = vibrato;
            tw.fadeOut = fadeOut;
            return tw;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
                t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.killed && !t.done)
                t.playing = true;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
                return;
            if (complete)
                t.Finish();
            t.killed = true;
            t.playing = false;
        }
    }

    /// <summary>Settings are ignored on null or killed tweens; structural ones also once a tween has started.</summary>
    public static class TweenSettingsExtensions
    {
        static T Set<T>(T t, bool structural, Action<T> set) where T : Tween
        {
            if (t != null && !(structural ? t.Locked : t.killed))
                set(t);
            return t;
        }

        // As in DOTween, a sequence that has started (or was killed) takes nothing more: t then runs on its own.
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && !s.Locked && t != null && !t.owned && !t.killed && t != s)
                s.Add(t);
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval) => Set(s, true, x => x.Prepend(interval));

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, false, x => x.onComplete = action);

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween => Set(t, false, x => x.onStart = action);

        public static T SetAutoKill<T>(this T t) where T : Tween => Set(t, false, x => x.autoKill = true);

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween =>
            Set(t, false, x => x.autoKill = autoKillOnCompletion);

        public static T SetDelay<T>(this T t, float delay) where T : Tween => Set(t, true, x => x.delayLeft = delay);

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, false, x => x.ease = ease);

        public static T SetLoops<T>(this T t, int loops) where T : Tween => Set(t, true, x => x.loops = loops == 0 ? 1 : loops);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween =>
            Set(t, true, x => { x.loops = loops == 0 ? 1 : loops; x.loopType = loopType; });
    }
}
