// Stand-in for the tween library (Holoville.HOTween): a small working replacement that tweens
// float, Vector2 and Vector3 properties or fields by name, each engine frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    /// <summary>A tween or a sequence.</summary>
    public abstract class ABSTweenComponent
    {
        internal bool killed, done;

        /// <summary>Moves on by time; what is left after the end stays in it. True once it has ended.</summary>
        internal abstract bool Advance(ref float time);

        /// <summary>Kills this when it is the target, or a tween of the target.</summary>
        internal abstract void Kill(object target);
    }

    /// <summary>Runs the tweens each frame.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Step(Time.deltaTime);
        }
    }
}

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseOutBounce }

    public enum PathType { Linear }

    public class TweenParms
    {
        internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease;
        internal Action onStart, onUpdate, onComplete;

        /// <summary>The end value, or a PlugVector3Path.</summary>
        public TweenParms Prop(string name, object value)
        {
            props.Add(new KeyValuePair<string, object>(name, value));
            return this;
        }

        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms OnStart(Action callback) { onStart = callback; return this; }
        public TweenParms OnUpdate(Action callback) { onUpdate = callback; return this; }
        public TweenParms OnComplete(Action callback) { onComplete = callback; return this; }
    }

    public class SequenceParms
    {
        internal Action onComplete;

        public SequenceParms OnComplete(Action callback) { onComplete = callback; return this; }
    }

    public class Tweener : ABSTweenComponent
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private object target;
        private float duration, elapsed;
        private TweenParms parms;
        private bool started;
        private object[] from;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
        }

        internal override bool Advance(ref float time)
        {
            if (done || killed || target is UnityEngine.Object o && !o) return true;
            if (!started)
            {
                started = true;
                if (parms.onStart != null) parms.onStart();
                from = parms.props.Select(p => Get(p.Key)).ToArray();
                for (int i = 0; i < from.Length; i++)
                    if (parms.props[i].Value is PlugVector3Path path) path.Begin((Vector3)from[i]);
            }
            elapsed += time;
            time = Math.Max(0, elapsed - duration);
            float t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            float e = Ease(parms.ease, t);
            for (int i = 0; i < from.Length; i++)
                Set(parms.props[i].Key, parms.props[i].Value is PlugVector3Path path ? path.At(e) : Lerp(from[i], parms.props[i].Value, e));
            if (parms.onUpdate != null) parms.onUpdate();
            if (t < 1) return false;
            done = true;
            if (parms.onComplete != null) parms.onComplete();
            return true;
        }

        internal override void Kill(object target)
        {
            if (target == this || target == this.target) killed = true;
        }

        private object Get(string name)
        {
            var property = target.GetType().GetProperty(name, Members);
            return property != null ? property.GetValue(target) : target.GetType().GetField(name, Members).GetValue(target);
        }

        private void Set(string name, object value)
        {
            var property = target.GetType().GetProperty(name, Members);
            if (property != null) property.SetValue(target, value);
            else target.GetType().GetField(name, Members).SetValue(target, value);
        }

        private static object Lerp(object a, object b, float t)
        {
            if (a is float f) return f + ((float)b - f) * t;
            if (a is Vector2 v) return v + ((Vector2)b - v) * t;
            var w = (Vector3)a;
            return w + ((Vector3)b - w) * t;
        }

        private static float Ease(EaseType ease, float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (ease == EaseType.Linear) return t;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    /// <summary>Runs its tweens, intervals and callbacks one after another.</summary>
    public class Sequence : ABSTweenComponent
    {
        private List<ABSTweenComponent> items = new List<ABSTweenComponent>();
        private SequenceParms parms;
        private int index;

        public Sequence(SequenceParms parms)
        {
            this.parms = parms;
        }

        public void Append(ABSTweenComponent tween)
        {
            HOTween.tweens.Remove(tween);
            items.Add(tween);
        }

        public void AppendInterval(float duration)
        {
            items.Add(new Tweener(null, duration, new TweenParms()));
        }

        public void AppendCallback(Action callback)
        {
            items.Add(new Tweener(null, 0, new TweenParms().OnStart(callback)));
        }

        public void Play()
        {
            HOTween.Add(this);
        }

        internal override bool Advance(ref float time)
        {
            for (; !done && !killed; index++)
            {
                if (index == items.Count)
                {
                    done = true;
                    if (parms.onComplete != null) parms.onComplete();
                    break;
                }
                if (!items[index].Advance(ref time)) return false;
            }
            return true;
        }

        internal override void Kill(object target)
        {
            if (target == this) killed = true;
        }
    }

    public static class HOTween
    {
        internal static List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        private static TweenRunner runner;

        /// <summary>The setting; nothing in the project tweens one property of one target twice at once.</summary>
        public static bool isOverwriteManagerActive { get; private set; }

        /// <summary>Starts at once.</summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            var tween = new Tweener(target, duration, parms);
            Add(tween);
            return tween;
        }

        internal static void Add(ABSTweenComponent tween)
        {
            if (!runner) runner = new GameObject("HOTween").AddComponent<TweenRunner>();
            tweens.Add(tween);
        }

        /// <summary>Moves every tween on; callbacks may start, kill or complete tweens meanwhile.</summary>
        internal static void Step(float time)
        {
            foreach (var tween in tweens.ToList())
            {
                float left = time;
                if (tween.killed || tween.Advance(ref left)) tweens.Remove(tween);
            }
        }

        public static void Complete()
        {
            Step(float.PositiveInfinity);
        }

        public static void Kill()
        {
            Kill(null);
        }

        /// <summary>Kills the tweens of a target, or that tween or sequence; all with no target.</summary>
        public static void Kill(object target)
        {
            foreach (var tween in tweens.ToList())
            {
                if (target == null) tween.killed = true;
                else tween.Kill(target);
                if (tween.killed) tweens.Remove(tween);
            }
        }

        /// <summary>
        /// Only sets the flag; logWarnings is ignored and no tween is ever stopped for overlapping
        /// another, unlike HOTween's overwrite manager, which kills the older tween on the same
        /// property.
        /// </summary>
        public static void EnableOverwriteManager(bool logWarnings)
        {
            isOverwriteManagerActive = true;
        }

        public static void DisableOverwriteManager()
        {
            isOverwriteManagerActive = false;
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    /// <summary>From the value at start through the points, at even speed.</summary>
    public class PlugVector3Path
    {
        private Vector3[] points;
        private bool closed;
        private List<Vector3> path;

        /// <summary>
        /// easeType and pathType are ignored here: the path is always straight lines walked at even
        /// speed, while HOTween applies the ease and path type it is given.
        /// </summary>
        public PlugVector3Path(Vector3[] points, EaseType easeType, PathType pathType)
        {
            this.points = points;
        }

        public PlugVector3Path ClosePath(bool close)
        {
            closed = close;
            return this;
        }

        internal void Begin(Vector3 start)
        {
            path = points.Prepend(start).ToList();
            if (closed) path.Add(start);
        }

        internal Vector3 At(float t)
        {
            float length = 0;
            for (int i = 1; i < path.Count; i++) length += Vector3.Distance(path[i - 1], path[i]);
            float d = t * length;
            for (int i = 1; i < path.Count; i++)
            {
                float s = Vector3.Distance(path[i - 1], path[i]);
                if (d <= s && s > 0) return path[i - 1] + (path[i] - path[i - 1]) * (d / s);
                d -= s;
            }
            return path[path.Count - 1];
        }
    }
}
