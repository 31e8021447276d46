// Small working replacement of the DOTween tweening library (DG.Tweening): only the members the
// game's scripts call. A tween starts from its target's value when it is first advanced,
// interpolates to the end value over its duration with its ease, restarts per loop (-1 = forever)
// and calls OnComplete once after its last loop; a Sequence plays its tweens one after another;
// a tween whose target is destroyed dies quietly.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>OutQuad is the default ease of a tween, Linear that of a sequence.</summary>
    public enum Ease { OutQuad, Linear, OutBack, OutQuint, OutQuart, InOutCubic }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    public static class DOTween
    {
        public static Sequence Sequence() { return DOTweenComponent.Add(new Sequence()); }
    }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1, loop;
        internal Ease ease;
        internal Action onComplete;
        internal bool started, completed, killed;

        internal float Total { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal abstract bool TargetGone { get; }

        internal abstract void Begin();

        /// <summary>Applies the value at this time within one loop.</summary>
        internal abstract void Goto(float position);

        internal virtual void Restart() { }

        /// <summary>Moves to time t from the start; at the end of the last loop OnComplete runs once.</summary>
        internal void GotoTotal(float t)
        {
            if (!started) { started = true; Begin(); }
            if (t >= Total)
            {
                Goto(duration);
                if (completed) return;
                completed = true;
                try { if (onComplete != null) onComplete(); }
                catch (Exception e) { Debug.LogException(e); }
                return;
            }
            int n = duration > 0 ? (int)(t / duration) : 0;
            if (n != loop) { loop = n; Restart(); }
            Goto(t - n * duration);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            float u = 1 - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
                case Ease.OutQuint: return 1 - u * u * u * u * u;
                case Ease.OutQuart: return 1 - u * u * u * u;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * u * u * u;
                default: return 1 - u * u;
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Object target;
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override bool TargetGone { get { return target == null; } }

        internal override void Begin() { apply = begin(); }

        internal override void Goto(float position) { apply(Evaluate(ease, duration > 0 ? position / duration : 1)); }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            DOTweenComponent.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        internal override bool TargetGone { get { return items.Exists(t => t.TargetGone); } }

        internal override void Begin()
        {
            foreach (Tween t in items) duration += t.Total;
        }

        internal override void Restart()
        {
            foreach (Tween t in items) t.completed = false;
        }

        internal override void Goto(float position)
        {
            float p = duration > 0 ? duration * Evaluate(ease, position / duration) : 0;
            float offset = 0;
            foreach (Tween t in items)
            {
                if (p < offset) break;
                if (!t.completed && !t.killed) t.GotoTotal(p - offset);
                offset += t.Total;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Safe on a null tween.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete && t.loops >= 0) t.GotoTotal(t.Total);
            t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Object target, float duration, Func<Action<float>> begin)
        {
            return DOTweenComponent.Add(new Tweener(target, duration, begin));
        }

        static float Lerp(float a, float b, float f) { return a + (b - a) * f; }

        static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () => { Vector3 s = t.localPosition; return f => t.localPosition = Lerp(s, endValue, f); });
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return To(t, duration, () => { float s = t.localPosition.x; return f => t.localPosition = new Vector3(Lerp(s, endValue, f), t.localPosition.y, t.localPosition.z); });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () =>
            {
                float s = t.localPosition.y;
                return f => t.localPosition = new Vector3(t.localPosition.x, snapping ? (float)Math.Round(Lerp(s, endValue, f)) : Lerp(s, endValue, f), t.localPosition.z);
            });
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () => { Vector3 s = t.position; return f => t.position = Lerp(s, endValue, f); });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () => { Vector3 s = t.localScale; return f => t.localScale = Lerp(s, endValue, f); });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return To(t, duration, () => { float s = t.localScale.x; return f => t.localScale = new Vector3(Lerp(s, endValue, f), t.localScale.y, t.localScale.z); });
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return To(t, duration, () => { float s = t.localScale.y; return f => t.localScale = new Vector3(t.localScale.x, Lerp(s, endValue, f), t.localScale.z); });
        }

        /// <summary>Turns the euler angles straight to the end value (FastBeyond360 turns a full 360).</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored and each euler component is interpolated on its own, so
            // with RotateMode.Fast a turn from 350 to 10 degrees runs back through 340 degrees,
            // whereas DOTween's Fast mode takes the shortest way.
            return To(t, duration, () => { Vector3 s = t.localEulerAngles; return f => t.localEulerAngles = Lerp(s, endValue, f); });
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return t.DOLocalRotate(endValue, duration, mode);
        }

        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // Resolution and pathMode are ignored, and PathOptions gives each segment between
            // waypoints an equal share of the duration whatever its length, whereas DOTween moves
            // along the path at an even speed.
            return To(t, duration, () => { PathOptions p = new PathOptions(t.position, path, pathType); return f => t.position = p.Evaluate(f); });
        }

        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return To(t, duration, () => { PathOptions p = new PathOptions(t.localPosition, path, pathType); return f => t.localPosition = p.Evaluate(f); });
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return To(image, duration, () =>
            {
                float s = image.color.a;
                return f => image.color = new Color(image.color.r, image.color.g, image.color.b, Lerp(s, endValue, f));
            });
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Advances every tween by Time.deltaTime each frame; kept alive across scene loads.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Tweens advance here in LateUpdate, after every script's Update in the frame, whereas
        /// DOTween by default updates its tweens during Update.
        /// </summary>
        void LateUpdate()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && !t.TargetGone)
                {
                    t.elapsed += Time.deltaTime;
                    t.GotoTotal(t.elapsed);
                }
                if (t.killed || t.completed || t.TargetGone) tweens.Remove(t);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>The way of a DOPath tween: from the start through each waypoint in turn.</summary>
    public struct PathOptions
    {
        readonly List<Vector3> points;
        readonly PathType type;

        internal PathOptions(Vector3 start, Vector3[] path, PathType type)
        {
            points = new List<Vector3> { start };
            points.AddRange(path);
            this.type = type;
        }

        internal Vector3 Evaluate(float f)
        {
            int segments = points.Count - 1;
            if (segments < 1) return points[0];
            float s = Math.Clamp(f, 0, 1) * segments;
            int i = Math.Min((int)s, segments - 1);
            float u = s - i;
            Vector3 p1 = points[i], p2 = points[i + 1];
            if (type == PathType.Linear) return p1 + (p2 - p1) * u;
            Vector3 p0 = i > 0 ? points[i - 1] : p1, p3 = i + 2 < points.Count ? points[i + 2] : p2;
            return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
        }
    }
}
