// Stand-in for the DOTween tween library (not its code), written from the game's calls: tweens and
// sequences that run in frame time. A value goes from where it is when its tween starts to the end
// value, eased, lands exactly on it, then OnComplete runs. A tween whose target was destroyed stops
// without calling back.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InCubic, InBack, InOutSine, InOutQuint }

    public enum RotateMode { Fast }

    public class Tween
    {
        public bool active = true;
        public bool playedOnce;
        public float position;
        internal float duration, elapsed;
        internal int loops = 1, completedLoops;
        internal bool complete;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Object target;
        internal Func<Action<float>> startup;
        Action<float> apply;

        internal bool TargetGone => !(target is null) && !target;

        internal void Startup()
        {
            playedOnce = true;
            apply = startup?.Invoke();
        }

        // Moves the tween to a time from its start; true once it has completed.
        internal virtual void Goto(float time)
        {
            elapsed = time;
            if (loops > 0 && (duration <= 0 || elapsed >= duration * loops))
            {
                position = duration;
                completedLoops = loops;
                Apply(1f);
                complete = true;
                active = false;
                onComplete?.Invoke();
                return;
            }
            completedLoops = duration <= 0 ? 0 : (int)(elapsed / duration);
            position = elapsed - completedLoops * duration;
            Apply(duration <= 0 ? 1f : position / duration);
        }

        protected virtual void Apply(float t) => apply?.Invoke(t >= 1f ? 1f : Eased(ease, t));

        static float Eased(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InOutQuint: return t < 0.5f ? 16f * t * t * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 5f) / 2f;
                default: return t * (2f - t);
            }
        }
    }

    public sealed class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> steps = new List<(float, Tween, TweenCallback)>();
        readonly HashSet<int> fired = new HashSet<int>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback)
        {
            steps.Add((duration, null, callback));
            return this;
        }
        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.running.Remove(t);
            steps.Add((atPosition, t, null));
            duration = Math.Max(duration, atPosition + t.duration * Math.Max(t.loops, 1));
            return this;
        }

        // Steps run in the order of their times; a nested tween starts when its time comes.
        protected override void Apply(float t)
        {
            float now = t * duration;
            foreach (int i in Enumerable.Range(0, steps.Count).OrderBy(i => steps[i].at))
            {
                var (at, tween, callback) = steps[i];
                if (at > now || fired.Contains(i)) continue;
                if (callback != null) { fired.Add(i); callback(); continue; }
                if (tween.TargetGone) { tween.active = false; fired.Add(i); continue; }
                if (!tween.playedOnce) tween.Startup();
                tween.Goto(now - at);
                if (tween.complete) fired.Add(i);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            running.Add(s);
            return s;
        }

        internal static Tweener To(Object target, float duration, Func<Action<float>> startup)
        {
            var t = new Tweener { target = target, duration = duration, startup = startup };
            running.Add(t);
            return t;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in running.ToList())
            {
                if (!t.active || t.TargetGone) { t.active = false; running.Remove(t); continue; }
                EngineLoop.Guard(() =>
                {
                    if (!t.playedOnce) t.Startup();
                    t.Goto(t.elapsed + deltaTime);
                });
                if (t.complete) running.Remove(t);
            }
        }

        // At a scene load, the tweens of the old scene stop: those of objects kept across loads go on.
        internal static void KillStale()
        {
            foreach (Tween t in running.ToList())
                if (t.target is null || !t.target)
                {
                    t.active = false;
                    running.Remove(t);
                }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        // -1 loops for ever; each loop starts over from the start value.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Neither method here is an extension, unlike DOTween, where IsComplete and CompletedLoops
        /// take this Tween, so they must be called as TweenExtensions.IsComplete(t).
        /// </summary>
        public static bool IsComplete(Tween t) => t.complete;
        public static int CompletedLoops(Tween t) => t.completedLoops;
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform t, float duration, bool local, Func<Vector3, Vector3> end, float jumpPower = 0, int jumps = 0)
            => DOTween.To(t, duration, () =>
            {
                Vector3 from = local ? t.localPosition : t.position, to = end(from);
                return k =>
                {
                    Vector3 v = Vector3.Mix(from, to, k);
                    if (jumps > 0 && k < 1f) v.y += jumpPower * MathF.Abs(MathF.Sin(MathF.PI * jumps * k));
                    if (local) t.localPosition = v; else t.position = v;
                };
            });

        /// <summary>
        /// The snapping argument is ignored here; in DOTween, true rounds each value to a whole
        /// number.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Move(t, duration, false, _ => endValue);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) => Move(t, duration, false, p => new Vector3(p.x, endValue, p.z));
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) => Move(t, duration, true, _ => endValue);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) => Move(t, duration, true, p => new Vector3(p.x, endValue, p.z));

        // A jump arcs jumpPower high numJumps times and lands on its end.
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
            => Move(t, duration, false, _ => endValue, jumpPower, numJumps).SetEase(Ease.Linear);
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
            => Move(t, duration, true, _ => endValue, jumpPower, numJumps).SetEase(Ease.Linear);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => DOTween.To(t, duration, () =>
            {
                Vector3 from = t.localScale, to = new Vector3(endValue, endValue, endValue);
                return k => t.localScale = Vector3.Mix(from, to, k);
            });

        static Tweener Rotate(Transform t, float duration, bool local, Quaternion to)
            => DOTween.To(t, duration, () =>
            {
                Quaternion from = local ? t.localRotation : t.rotation;
                return k => { if (local) t.localRotation = Quaternion.Mix(from, to, k); else t.rotation = Quaternion.Mix(from, to, k); };
            });

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) => Rotate(t, duration, false, Quaternion.Euler(endValue.x, endValue.y, endValue.z));
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode) => Rotate(t, duration, true, Quaternion.Euler(endValue.x, endValue.y, endValue.z));
        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration) => Rotate(t, duration, true, endValue);

        // A punch swings vibrato times around the start, dying away, and comes back to the start.
        static float Swing(float k, int vibrato) => (1f - k) * MathF.Sin(2f * MathF.PI * Math.Max(vibrato, 1) * k);

        /// <summary>
        /// Elasticity is ignored here; in DOTween it sets how far the punch swings back past the
        /// start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => DOTween.To(t, duration, () =>
            {
                Vector3 from = t.localScale;
                return k => t.localScale = from + punch * Swing(k, vibrato);
            }).SetEase(Ease.Linear);

        /// <summary>
        /// Elasticity is ignored here as well.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => DOTween.To(t, duration, () =>
            {
                Quaternion from = t.localRotation;
                return k =>
                {
                    Vector3 e = punch * Swing(k, vibrato);
                    t.localRotation = k >= 1f ? from : from * Quaternion.Euler(e.x, e.y, e.z);
                };
            }).SetEase(Ease.Linear);

        // A shake jumps to random scales, smaller and smaller, and comes back to the start.
        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
            => DOTween.To(t, duration, () =>
            {
                Vector3 from = t.localScale;
                // Vibrato, randomness and fadeOut are ignored here: a new random offset is drawn
                // every frame and the strength always shrinks to zero, whereas DOTween keeps full
                // strength when fadeOut is false.
                return k => t.localScale = from + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * (strength * (1f - k));
            }).SetEase(Ease.Linear);

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
            => DOTween.To(r, duration, () => { Color from = r.color; return k => r.color = Color.Mix(from, endValue, k); });

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
            => DOTween.To(g, duration, () => { Color from = g.color; return k => g.color = Color.Mix(from, endValue, k); });

        // Stops the object's tweens; with complete, each first jumps to its end and calls back.
        public static void DOKill(this Component c, bool complete = false)
        {
            foreach (Tween t in DOTween.running.Where(x => ReferenceEquals(x.target, c)).ToList())
            {
                if (complete && t.loops > 0)
                {
                    if (!t.playedOnce) t.Startup();
                    t.Goto(t.duration * t.loops);
                }
                t.active = false;
                DOTween.running.Remove(t);
            }
        }

        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration)
            => DOTween.To(c, duration, () => { float from = c.orthographicSize; return k => c.orthographicSize = from * (1 - k) + endValue * k; });
    }
}
