// Stand-in for DOTween (DG.Tweening): a small replacement that really tweens. The engine advances
// it once a frame in scaled time, with linear easing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Replaces DOTween with a small tweener: each tween records its start value on its first step
    /// and lerps toward the end value, and DOTween.Tick, run once a frame in scaled time, advances
    /// every listed tween and drops finished ones. Sequences take their parts out of that list and
    /// drive them by time offset.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum LogBehaviour { ErrorsOnly }

    public class Tween
    {
        internal float duration, at, elapsed;
        internal bool started;
        int loops = 1;
        bool relative, yoyo;
        Action complete;
        readonly Func<bool, Action<float>> begin;
        Action<float> apply;

        internal Tween(float duration, Func<bool, Action<float>> begin) { this.duration = duration; this.begin = begin; }

        public Tween SetRelative() { relative = true; return this; }
        public Tween SetLoops(int loops, LoopType type) { this.loops = loops; yoyo = type == LoopType.Yoyo; return this; }
        public Tween OnComplete(Action action) { complete = action; return this; }

        internal virtual float Length => duration;

        internal virtual void Goto(float time)
        {
            if (!started) { started = true; apply = begin(relative); }
            // Progress is applied linearly here, while DOTween eases with OutQuad by default, so
            // values midway through a tween differ.
            apply(duration > 0 ? time / duration : 1);
        }

        internal bool Tick(float dt)
        {
            elapsed += dt;
            float length = Length;
            if (loops >= 0 && elapsed >= length * loops)
            {
                Goto(yoyo && loops % 2 == 0 ? 0 : length);
                complete?.Invoke();
                return true;
            }
            int loop = (int)(elapsed / length);
            float t = elapsed - loop * length;
            Goto(yoyo && loop % 2 == 1 ? length - t : t);
            return false;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        float last;

        internal Sequence() : base(0, null) { }

        public Sequence Append(Tween t) => Insert(last = Duration(), t);
        public Sequence Join(Tween t) => Insert(last, t);

        public Sequence Insert(float time, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.at = time;
            parts.Add(t);
            return this;
        }

        public float Duration() => parts.Select(p => p.at + p.duration).DefaultIfEmpty(0).Max();
        internal override float Length => Duration();

        internal override void Goto(float time)
        {
            foreach (var p in parts)
                if (time >= p.at || p.started) p.Goto(Math.Clamp(time - p.at, 0, p.duration));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// All options are ignored in this stub.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }
        public static Sequence Sequence() => Add(new Sequence());

        public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration) =>
            Make(duration, relative => {
                var s = getter();
                var e = relative ? s + end : end;
                return p => setter(s + (e - s) * p);
            });

        internal static Tween To(Func<float> getter, Action<float> setter, float end, float duration) =>
            Make(duration, relative => {
                float s = getter(), e = relative ? s + end : end;
                return p => setter(s + (e - s) * p);
            });

        internal static Tween Make(float duration, Func<bool, Action<float>> begin)
        {
            var t = Add(new Tween(duration, begin));
            if (duration == 0) { t.Goto(0); tweens.Remove(t); }
            return t;
        }

        static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (tweens.Contains(t) && t.Tick(dt)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(() => t.position, v => t.position = v, end, duration);

        public static Tween DOMoveX(this Transform t, float end, float duration) =>
            DOTween.To(() => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), end, duration);

        public static Tween DOMoveY(this Transform t, float end, float duration) =>
            DOTween.To(() => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), end, duration);

        public static Tween DOLocalMoveY(this Transform t, float end, float duration) =>
            DOTween.To(() => t.localPosition.y, y => t.localPosition.y = y, end, duration);

        public static Tween DORotate(this Transform t, Vector3 end, float duration) =>
            DOTween.To(() => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), end, duration);

        public static Tween DOScaleY(this Transform t, float end, float duration) =>
            DOTween.To(() => t.localScale.y, y => t.localScale.y = y, end, duration);

        public static Tween DOFade(this Text text, float end, float duration) =>
            DOTween.To(() => text.color.a, a => text.color.a = a, end, duration);

        public static Tween DOFillAmount(this Image image, float end, float duration) =>
            DOTween.To(() => image.fillAmount, f => image.fillAmount = f, end, duration);

        public static Tween DOColor(this Camera camera, Color end, float duration) =>
            DOTween.Make(duration, relative => {
                var s = camera.backgroundColor;
                return p => camera.backgroundColor = new Color(s.r + (end.r - s.r) * p, s.g + (end.g - s.g) * p,
                    s.b + (end.b - s.b) * p, s.a + (end.a - s.a) * p);
            });
    }
}
