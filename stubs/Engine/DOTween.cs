// Stand-in for DOTween: plain linear tweens and sequences stepped by the frame loop (eases are kept, not applied).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, Flash, InFlash, OutFlash, InOutFlash }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public delegate void TweenCallback();

    public abstract class Tween {
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, completed, killed, nested;
        internal int createdFrame = EngineLoop.frame;

        protected Tween() => DOTween.active.Add(this);

        internal abstract void Startup();
        internal abstract void Apply(float position);

        /// Moves the tween to a position in its own time (delay not counted); completes it at its end.
        internal void Goto(float position) {
            if (completed || killed)
                return;
            if (!started) {
                started = true;
                Startup();
            }
            elapsed = position + 1e-4f >= duration ? duration : Math.Max(0, position);
            Apply(elapsed);
            if (elapsed == duration) {
                completed = true;
                DOTween.Call(onComplete);
            }
        }

        public YieldInstruction WaitForCompletion() => new CustomWait(() => completed || killed);
        public void Kill(bool complete = false) {
            if (complete)
                Goto(duration);
            killed = true;
        }
    }

    public sealed class Tweener : Tween {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(float duration, Action startup, Action<float> apply) {
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() => startup();
        internal override void Apply(float position) => apply(duration > 0 ? position / duration : 1f);
    }

    public sealed class Sequence : Tween {
        class Part { public float start; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Part> parts = new List<Part>();
        float lastInsert;

        Sequence Add(float start, Tween tween, TweenCallback callback) {
            if (tween != null) {
                tween.nested = true;
                duration = Math.Max(duration, start + tween.delay + tween.duration);
            }
            parts.Add(new Part { start = start, tween = tween, callback = callback });
            lastInsert = start;
            return this;
        }

        public Sequence Append(Tween t) => Add(duration, t, null);
        public Sequence Join(Tween t) => Add(lastInsert, t, null);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);
        public Sequence AppendInterval(float interval) {
            lastInsert = duration;
            duration += interval;
            return this;
        }

        internal override void Startup() {
            var sorted = parts.OrderBy(p => p.start).ToList();
            parts.Clear();
            parts.AddRange(sorted);
        }

        internal override void Apply(float position) {
            foreach (var p in parts) {
                if (position + 1e-4f < p.start)
                    continue;
                if (p.tween != null) {
                    if (position + 1e-4f - p.start >= p.tween.delay)
                        p.tween.Goto(position - p.start - p.tween.delay);
                } else if (!p.fired) {
                    p.fired = true;
                    DOTween.Call(p.callback);
                }
            }
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        /// Steps every free-standing tween; a tween starts moving in the frame after the one that made it.
        internal static void Tick(float dt) {
            foreach (var t in active.ToList()) {
                if (t.nested || t.killed || t.completed) {
                    active.Remove(t);
                    continue;
                }
                if (t.createdFrame == EngineLoop.frame)
                    continue;
                float step = dt;
                if (t.delay > 0) {
                    t.delay -= step;
                    if (t.delay > 0)
                        continue;
                    step = -t.delay;
                    t.delay = 0;
                }
                t.Goto(t.elapsed + step);
            }
        }

        internal static void KillAll() => active.Clear();

        internal static void Call(TweenCallback callback) {
            try {
                callback?.Invoke();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        internal static Tweener To(float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) {
            Vector3 start = default;
            return new Tweener(duration, () => start = get(), t => set(Vector3.Lerp(start, end, t)));
        }

        internal static Tweener To(float duration, Func<float> get, Action<float> set, float end) {
            float start = 0;
            return new Tweener(duration, () => start = get(), t => set(start + (end - start) * t));
        }

        internal static Tweener Shake(float duration, Func<Vector3> get, Action<Vector3> set, Vector3 strength) {
            Vector3 start = default;
            return new Tweener(duration, () => start = get(), t => set(t >= 1 ? start : start + Vector3.Scale(strength, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0)) * (1 - t)));
        }
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            t.ease = ease;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween {
            t.delay = delay;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onComplete = action;
            return t;
        }
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions {
        /// <summary>
        /// The snapping argument is ignored in this stub and in the other move shortcuts below,
        /// unlike DOTween, which rounds the tweened values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform tr, Vector3 end, float duration, bool snapping = false) => DOTween.To(duration, () => tr.position, v => tr.position = v, end);
        public static Tweener DOMoveX(this Transform tr, float end, float duration, bool snapping = false) => DOTween.To(duration, () => tr.position.x, x => tr.position = new Vector3(x, tr.position.y, tr.position.z), end);
        public static Tweener DOMoveY(this Transform tr, float end, float duration, bool snapping = false) => DOTween.To(duration, () => tr.position.y, y => tr.position = new Vector3(tr.position.x, y, tr.position.z), end);
        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float duration, bool snapping = false) => DOTween.To(duration, () => tr.localPosition, v => tr.localPosition = v, end);
        public static Tweener DOLocalMoveX(this Transform tr, float end, float duration, bool snapping = false) => DOTween.To(duration, () => tr.localPosition.x, x => tr.localPosition = new Vector3(x, tr.localPosition.y, tr.localPosition.z), end);
        public static Tweener DOLocalMoveY(this Transform tr, float end, float duration, bool snapping = false) => DOTween.To(duration, () => tr.localPosition.y, y => tr.localPosition = new Vector3(tr.localPosition.x, y, tr.localPosition.z), end);
        public static Tweener DOLocalMoveZ(this Transform tr, float end, float duration, bool snapping = false) => DOTween.To(duration, () => tr.localPosition.z, z => tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, z), end);
        public static Tweener DOScale(this Transform tr, Vector3 end, float duration) => DOTween.To(duration, () => tr.localScale, v => tr.localScale = v, end);
        public static Tweener DOScale(this Transform tr, float end, float duration) => tr.DOScale(Vector3.one * end, duration);
        /// <summary>
        /// The mode argument is ignored here and in DOLocalRotate: each Euler component goes
        /// straight from its current value to the end value. DOTween differs: Fast takes the
        /// shortest way round, and the other modes allow turns beyond 360 degrees.
        /// </summary>
        public static Tweener DORotate(this Transform tr, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => DOTween.To(duration, () => tr.eulerAngles, v => tr.eulerAngles = v, end);
        public static Tweener DOLocalRotate(this Transform tr, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => DOTween.To(duration, () => tr.localEulerAngles, v => tr.localEulerAngles = v, end);
        /// <summary>
        /// This stub ignores vibrato, randomness and fadeOut. Each frame picks a new random x/y
        /// offset of up to strength, shrinks it linearly to zero and restores the start position at
        /// the end. In DOTween, vibrato sets how often it shakes, randomness sets the spread of
        /// directions, and fadeOut false keeps full strength to the end.
        /// </summary>
        public static Tweener DOShakePosition(this Transform tr, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            DOTween.Shake(duration, () => tr.localPosition, v => tr.localPosition = v, new Vector3(strength, strength, 0));
        /// <summary>
        /// The z part of strength has no effect in this stub, because Shake scales strength by a
        /// random vector whose z is 0. DOTween shakes rotation on every axis the strength gives.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform tr, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Shake(duration, () => tr.localEulerAngles, v => tr.localEulerAngles = v, strength);
        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) => DOTween.To(duration, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), end);
        public static Tweener DOFade(this CanvasGroup g, float end, float duration) => DOTween.To(duration, () => g.alpha, a => g.alpha = a, end);
        public static Tweener DOShakePosition(this Camera c, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true) => c.transform.DOShakePosition(duration, strength, vibrato, randomness);
        public static Tweener DOOrthoSize(this Camera c, float end, float duration) => DOTween.To(duration, () => c.orthographicSize, s => c.orthographicSize = s, end);
    }
}
