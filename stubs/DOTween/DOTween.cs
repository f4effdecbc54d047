// A small working replacement for DOTween (DG.Tweening), with the members that the project calls.
// Tweens run on the stand-in engine's frames and take their start value when they start.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum LoopType { Restart, Yoyo }

    public enum Ease { Linear, InOutSine, OutQuad }

    public static class DOTween
    {
        private static readonly List<Tween> s_tweens = new List<Tween>();

        /// <summary>
        /// Every argument is ignored here. DOTween's Init applies the recycling, safe mode and log
        /// settings it is given.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new Tweener(null, getter, setter, endValue, duration));
        }

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            s_tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// A tween nested in a sequence is played by the sequence alone.
        /// </summary>
        internal static void Detach(Tween tween) => s_tweens.Remove(tween);

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in s_tweens.ToList())
            {
                if (tween.m_isActive) tween.Advance(deltaTime);
            }
            s_tweens.RemoveAll(t => !t.m_isActive);
        }

        internal static int Kill(object target)
        {
            List<Tween> killed = s_tweens.Where(t => t.m_target == target).ToList();
            killed.ForEach(t => t.m_isActive = false);
            s_tweens.RemoveAll(killed.Contains);
            return killed.Count;
        }

        internal static void Clear() => s_tweens.Clear();
    }

    public abstract class Tween
    {
        internal object m_target;
        internal float m_duration;
        internal int m_loops = 1;
        internal LoopType m_loopType;
        internal Ease m_ease = Ease.OutQuad;
        internal bool m_isRelative;
        internal bool m_isActive = true;
        private bool m_isStarted;
        private float m_elapsed;

        /// <summary>
        /// With all its loops; infinite for -1 loops.
        /// </summary>
        public float Duration() => m_loops < 0 ? float.PositiveInfinity : m_duration * m_loops;

        internal void Advance(float deltaTime)
        {
            m_elapsed += deltaTime;
            bool complete = m_elapsed >= Duration();
            Goto(complete ? Duration() : m_elapsed);
            m_isActive = !complete;
        }

        /// <summary>
        /// Sets the state at a time within all loops, starting the tween first if it hasn't.
        /// </summary>
        internal void Goto(float time)
        {
            if (!m_isStarted)
            {
                m_isStarted = true;
                Startup();
            }

            time = Math.Max(0, time);
            int loop = m_duration > 0 ? (int)(time / m_duration) : m_loops;
            float progress = m_duration > 0 ? time / m_duration - loop : 1;
            if (m_loops >= 0 && loop >= m_loops)
            {
                loop = m_loops - 1;
                progress = 1;
            }
            if (m_loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                progress = 1 - progress;
            }
            Apply(Evaluate(progress));
        }

        internal bool IsStarted => m_isStarted;

        private float Evaluate(float p)
        {
            switch (m_ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return -(float)(Math.Cos(Math.PI * p) - 1) / 2;
                default: return 1 - (1 - p) * (1 - p);
            }
        }

        protected abstract void Startup();
        protected abstract void Apply(float progress);
    }

    /// <summary>
    /// Moves one value from its start to the end value; 1-D tweens use x.
    /// </summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<Vector3> m_getter;
        private readonly Action<Vector3> m_setter;
        private readonly Vector3 m_endValue;
        private Vector3 m_from, m_to;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            m_target = target;
            m_getter = getter;
            m_setter = setter;
            m_endValue = endValue;
            m_duration = duration;
        }

        protected override void Startup()
        {
            m_from = m_getter();
            m_to = m_isRelative ? m_from + m_endValue : m_endValue;
        }

        protected override void Apply(float progress) => m_setter(Vector3.LerpUnclamped(m_from, m_to, progress));
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_children = new List<KeyValuePair<float, Tween>>();
        private float m_lastInsert;

        internal Sequence()
        {
            m_ease = Ease.Linear;
        }

        public Sequence Append(Tween tween) => Insert(m_duration, tween);

        public Sequence Join(Tween tween) => Insert(m_lastInsert, tween);

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.Detach(tween);
            m_children.Add(new KeyValuePair<float, Tween>(atPosition, tween));
            m_lastInsert = atPosition;
            m_duration = Math.Max(m_duration, atPosition + tween.Duration());
            return this;
        }

        protected override void Startup() { }

        /// <summary>
        /// A nested tween is left alone until the sequence first reaches it.
        /// </summary>
        protected override void Apply(float progress)
        {
            float time = progress * m_duration;
            foreach (KeyValuePair<float, Tween> child in m_children)
            {
                if (child.Value.IsStarted || time >= child.Key)
                {
                    child.Value.Goto(Math.Min(time - child.Key, child.Value.Duration()));
                }
            }
        }
    }

    public static class TweenExtensions
    {
        public static T SetRelative<T>(this T tween) where T : Tween
        {
            tween.m_isRelative = true;
            return tween;
        }

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.m_loops = loops;
            tween.m_loopType = loopType;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.m_ease = ease;
            return tween;
        }

        /// <summary>
        /// Waits until the tween completes or is killed.
        /// </summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween tween) => new WaitUntil(() => !tween.m_isActive);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => target.position, v => target.position = v, endValue, duration));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.position.x, 0, 0),
                v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0, 0), duration));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.position.y, 0, 0),
                v => target.position = new Vector3(target.position.x, v.x, target.position.z), new Vector3(endValue, 0, 0), duration));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.localScale.y, 0, 0),
                v => target.localScale = new Vector3(target.localScale.x, v.x, target.localScale.z), new Vector3(endValue, 0, 0), duration));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.alpha, 0, 0), v => target.alpha = v.x, new Vector3(endValue, 0, 0), duration));
        }

        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
